<?xml version="1.0" encoding="utf-8"?>
<!--
  Turns a results file (ExecutionTransaction, as written by XmlOutputData) in the statistics
  folder into an AQDEF transfer file for statistics software. Every FeatureCmd with a Dimension
  element is one characteristic:
    K0100        number of characteristics
    K1001/K1002  part name
    K1081/K1086  machine name / serial number from the Machine block
    K2001/i      characteristic number (feature ID and axis)    K2002/i description
    K2101/i      nominal       K2110/i, K2111/i lower and upper specification limit
    K2112/i, K2113/i  lower and upper allowance (signed tolerances)
    K0001/i      measured value    K0004/i  date and time of the run
  ReportManager.get_StatFolder copies this file beside the statistics files.
-->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="text" encoding="utf-8" />

  <xsl:variable name="nl" select="'&#13;&#10;'" />

  <xsl:template match="/">
    <xsl:apply-templates select="ExecutionTransaction" />
  </xsl:template>

  <xsl:template match="ExecutionTransaction">
    <xsl:variable name="chars" select="FeatureCmd[Dimension]" />
    <!-- DateTime is yyyyMMddHHmmss followed by the milliseconds; AQDEF wants dd.MM.yyyy/HH:mm:ss -->
    <xsl:variable name="dt" select="string(@DateTime)" />
    <xsl:variable name="when" select="concat(substring($dt, 7, 2), '.', substring($dt, 5, 2), '.', substring($dt, 1, 4), '/',
                                             substring($dt, 9, 2), ':', substring($dt, 11, 2), ':', substring($dt, 13, 2))" />

    <xsl:value-of select="concat('K0100 ', count($chars), $nl)" />
    <xsl:value-of select="concat('K1001 ', PartData/@PartName, $nl)" />
    <xsl:value-of select="concat('K1002 ', PartData/@PartName, $nl)" />
    <xsl:value-of select="concat('K1081 ', Machine/Name/@Value, $nl)" />
    <xsl:value-of select="concat('K1086 ', Machine/SerialNumber/@Value, $nl)" />

    <xsl:for-each select="$chars">
      <xsl:variable name="i" select="position()" />
      <xsl:variable name="name" select="concat(Property[@Name='ID']/@Value, '.', Property[@Name='Axis']/@Value)" />
      <xsl:variable name="nominal" select="number(Dimension/@Nominal)" />
      <xsl:variable name="plus" select="number(Dimension/@PlusTol)" />
      <xsl:variable name="minus" select="number(Dimension/@MinusTol)" />
      <xsl:value-of select="concat('K2001/', $i, ' ', $name, $nl)" />
      <xsl:value-of select="concat('K2002/', $i, ' ', $name, $nl)" />
      <xsl:value-of select="concat('K2101/', $i, ' ', Dimension/@Nominal, $nl)" />
      <!-- Limits only for a real band: minus tolerance below plus tolerance. -->
      <xsl:if test="$minus &lt; $plus">
        <xsl:value-of select="concat('K2110/', $i, ' ', $nominal + $minus, $nl)" />
        <xsl:value-of select="concat('K2111/', $i, ' ', $nominal + $plus, $nl)" />
        <xsl:value-of select="concat('K2112/', $i, ' ', Dimension/@MinusTol, $nl)" />
        <xsl:value-of select="concat('K2113/', $i, ' ', Dimension/@PlusTol, $nl)" />
      </xsl:if>
    </xsl:for-each>

    <xsl:for-each select="$chars">
      <xsl:variable name="i" select="position()" />
      <xsl:value-of select="concat('K0001/', $i, ' ', Dimension/@Actual, $nl)" />
      <xsl:value-of select="concat('K0004/', $i, ' ', $when, $nl)" />
    </xsl:for-each>
  </xsl:template>
</xsl:stylesheet>
