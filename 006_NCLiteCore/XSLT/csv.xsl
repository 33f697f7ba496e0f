<?xml version="1.0" encoding="utf-8"?>
<!--
  Turns a results file written by XmlOutputData (root ExecutionTransaction) into comma separated
  text: a part line (part name, execution time, machine name), a header line, then one line per
  reported dimension (each FeatureCmd holding a Dimension element) in file order.
-->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="text" encoding="utf-8"/>

  <xsl:template match="/ExecutionTransaction">
    <xsl:text>Part,</xsl:text>
    <xsl:value-of select="PartData/@PartName"/>
    <xsl:text>,</xsl:text>
    <xsl:value-of select="@DateTime"/>
    <xsl:text>,</xsl:text>
    <xsl:value-of select="Machine/Name/@Value"/>
    <xsl:text>&#10;Feature,Axis,Nominal,Actual,Deviation,PlusTol,MinusTol,Reference,Reference2&#10;</xsl:text>
    <xsl:for-each select="FeatureCmd[Dimension]">
      <xsl:value-of select="Property[@Name='ID']/@Value"/>
      <xsl:text>,</xsl:text>
      <xsl:value-of select="Property[@Name='Axis']/@Value"/>
      <xsl:text>,</xsl:text>
      <xsl:value-of select="Dimension/@Nominal"/>
      <xsl:text>,</xsl:text>
      <xsl:value-of select="Dimension/@Actual"/>
      <xsl:text>,</xsl:text>
      <xsl:value-of select="Dimension/@Deviation"/>
      <xsl:text>,</xsl:text>
      <xsl:value-of select="Dimension/@PlusTol"/>
      <xsl:text>,</xsl:text>
      <xsl:value-of select="Dimension/@MinusTol"/>
      <xsl:text>,</xsl:text>
      <xsl:value-of select="Property[@Name='Reference']/@Value"/>
      <xsl:text>,</xsl:text>
      <xsl:value-of select="Property[@Name='Reference2']/@Value"/>
      <xsl:text>&#10;</xsl:text>
    </xsl:for-each>
  </xsl:template>
</xsl:stylesheet>
