<?xml version="1.0" encoding="utf-8"?>
<!--
  Turns a results file written by XmlOutputData (root ExecutionTransaction) into Q-DAS ASCII
  transfer format (AQDEF): the number of characteristics (K0100), the part (K1001, K1002), one
  block of characteristic fields per reported dimension (K2001 number, K2002 description,
  K2101 nominal, K2112 upper allowance, K2113 lower allowance) and one value line per
  characteristic (K0001 measured value, K0004 execution time, K0014 machine name).
-->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="text" encoding="utf-8"/>

  <xsl:template match="/ExecutionTransaction">
    <xsl:variable name="dims" select="FeatureCmd[Dimension]"/>
    <!-- The execution time is written yyyyMMddHHmmss...; Q-DAS takes dd.MM.yyyy/HH:mm:ss. -->
    <xsl:variable name="t" select="@DateTime"/>
    <xsl:variable name="time" select="concat(substring($t, 7, 2), '.', substring($t, 5, 2), '.', substring($t, 1, 4), '/',
      substring($t, 9, 2), ':', substring($t, 11, 2), ':', substring($t, 13, 2))"/>
    <xsl:text>K0100 </xsl:text>
    <xsl:value-of select="count($dims)"/>
    <xsl:text>&#10;K1001 </xsl:text>
    <xsl:value-of select="PartData/@PartName"/>
    <xsl:text>&#10;K1002 </xsl:text>
    <xsl:value-of select="PartData/@PartName"/>
    <xsl:text>&#10;</xsl:text>
    <xsl:for-each select="$dims">
      <xsl:variable name="k" select="position()"/>
      <xsl:call-template name="field"><xsl:with-param name="key" select="'K2001'"/><xsl:with-param name="k" select="$k"/>
        <xsl:with-param name="value" select="concat(Property[@Name='ID']/@Value, '.', Property[@Name='Axis']/@Value)"/></xsl:call-template>
      <xsl:call-template name="field"><xsl:with-param name="key" select="'K2002'"/><xsl:with-param name="k" select="$k"/>
        <xsl:with-param name="value" select="concat(@Type, ' ', Property[@Name='Axis']/@Value)"/></xsl:call-template>
      <xsl:call-template name="field"><xsl:with-param name="key" select="'K2101'"/><xsl:with-param name="k" select="$k"/>
        <xsl:with-param name="value" select="Dimension/@Nominal"/></xsl:call-template>
      <xsl:call-template name="field"><xsl:with-param name="key" select="'K2112'"/><xsl:with-param name="k" select="$k"/>
        <xsl:with-param name="value" select="Dimension/@PlusTol"/></xsl:call-template>
      <xsl:call-template name="field"><xsl:with-param name="key" select="'K2113'"/><xsl:with-param name="k" select="$k"/>
        <xsl:with-param name="value" select="Dimension/@MinusTol"/></xsl:call-template>
    </xsl:for-each>
    <xsl:for-each select="$dims">
      <xsl:variable name="k" select="position()"/>
      <xsl:call-template name="field"><xsl:with-param name="key" select="'K0001'"/><xsl:with-param name="k" select="$k"/>
        <xsl:with-param name="value" select="Dimension/@Actual"/></xsl:call-template>
      <xsl:call-template name="field"><xsl:with-param name="key" select="'K0004'"/><xsl:with-param name="k" select="$k"/>
        <xsl:with-param name="value" select="$time"/></xsl:call-template>
      <xsl:call-template name="field"><xsl:with-param name="key" select="'K0014'"/><xsl:with-param name="k" select="$k"/>
        <xsl:with-param name="value" select="/ExecutionTransaction/Machine/Name/@Value"/></xsl:call-template>
    </xsl:for-each>
  </xsl:template>

  <!-- One line "Kxxxx/k value". -->
  <xsl:template name="field">
    <xsl:param name="key"/>
    <xsl:param name="k"/>
    <xsl:param name="value"/>
    <xsl:value-of select="concat($key, '/', $k, ' ', $value)"/>
    <xsl:text>&#10;</xsl:text>
  </xsl:template>
</xsl:stylesheet>
